-- Stand-in for the Oracle built-ins that the callers' SQL uses and PostgreSQL lacks.
-- Loaded before db/schema.sql.
create or replace view dual as select 'X'::varchar(1) as dummy;

create or replace function sys_guid() returns varchar
language sql as $$ select upper(replace(gen_random_uuid()::text, '-', '')) $$;
